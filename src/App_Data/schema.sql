CREATE TABLE admin (name text, password text);
CREATE TABLE shop (id serial PRIMARY KEY, name text, openstatus text);
CREATE TABLE shopowner (id serial PRIMARY KEY, name text, contact text, email text, sid int);
CREATE TABLE request (id serial PRIMARY KEY, uid int);
